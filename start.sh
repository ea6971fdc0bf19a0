#!/bin/sh
# Builds and starts the program on the receipt given as arguments, under Xvfb where there is no display.
set -e
./printer.sh
dotnet build src -v q -nologo
x="$PWD/xvfb.sh"
cd src/bin/Debug/net48
export MONO_IOMAP=all LANG=zh_CN.UTF-8
if [ -n "$DISPLAY" ]; then exec mono 统一收款收据开票系统.exe "$@"; fi
exec "$x" mono 统一收款收据开票系统.exe "$@"
