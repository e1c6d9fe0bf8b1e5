#!/usr/bin/env bash
# Starts the stand-in service (NorriRio and the driver's communication service) in the background
# unless it already runs, and waits until it listens. Its output goes to $VALLAVO_LogFile.
set -e
cd "$(dirname "$0")"
. ./env.sh
[ -f stubs/Service/bin/Debug/net48/NorriRioService.exe ] || ./build.sh
if ! pgrep -f NorriRioService.exe >/dev/null; then
    : > "$VALLAVO_LogFile"
    nohup mono stubs/Service/bin/Debug/net48/NorriRioService.exe >/dev/null 2>&1 &
    for i in $(seq 100); do grep -q Listening "$VALLAVO_LogFile" 2>/dev/null && break; sleep 0.2; done
fi
grep -q Listening "$VALLAVO_LogFile" && echo "stand-in service running; log: $VALLAVO_LogFile"
