#!/usr/bin/env bash
# Starts the stand-in service and VallaVo (under Xvfb when there is no display). Arguments go to VallaVo.
set -e
cd "$(dirname "$0")"
[ -f VallaVo/bin/Debug/net48/VallaVo.exe ] || ./build.sh
./start-service.sh
. ./env.sh
xvfb=(); [ -n "$DISPLAY" ] || xvfb=(xvfb-run -a -s "-screen 0 1280x1024x24")
exec "${xvfb[@]}" mono VallaVo/bin/Debug/net48/VallaVo.exe "$@"
