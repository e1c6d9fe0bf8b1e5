#!/usr/bin/env bash
# Starts VallaVoSafeBrowser (under Xvfb when there is no display).
set -e
cd "$(dirname "$0")"
[ -f VallaVoSafeBrowser/bin/Debug/net48/VallaVoSafeBrowser.exe ] || ./build.sh
. ./env.sh
xvfb=(); [ -n "$DISPLAY" ] || xvfb=(xvfb-run -a -s "-screen 0 1280x1024x24")
exec "${xvfb[@]}" mono VallaVoSafeBrowser/bin/Debug/net48/VallaVoSafeBrowser.exe "$@"
