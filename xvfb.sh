#!/bin/sh
# Runs a command on an X display of its own: Xvfb takes the first free display (-displayfd),
# so servers that other runs hold, seen or not in /tmp, don't matter.
d=$(mktemp -d)
Xvfb -displayfd 3 -nolisten tcp -screen 0 1280x1024x24 3>"$d/display" 2>"$d/log" &
x=$!
trap 'kill $x 2>/dev/null; rm -rf "$d"' EXIT
until [ -s "$d/display" ]; do kill -0 $x 2>/dev/null || { cat "$d/log" >&2; exit 1; }; sleep 0.2; done
DISPLAY=:$(cat "$d/display") "$@"
