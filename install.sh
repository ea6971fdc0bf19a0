#!/bin/sh
# Installs from Debian what the build, the tests and the start need, and the Access file the tests read.
set -e
apt-get update -q
DEBIAN_FRONTEND=noninteractive apt-get install -y -q mono-complete xvfb fonts-wqy-microhei mdbtools cups printer-driver-cups-pdf
d=$(mktemp -d) && cd "$d" && apt-get download mrtg-contrib && cd - >/dev/null
dpkg-deb -x "$d"/mrtg-contrib_*.deb tests/data
