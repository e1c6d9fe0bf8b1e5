#!/usr/bin/env bash
# Builds everything and runs the tests under Mono and Xvfb; ends with "N passed, N failed".
set -e
cd "$(dirname "$0")"
./build.sh
# The tests keep the program's data folder apart from a started program's.
export ALLUSERSPROFILE=/tmp/vallavo-test-allusers
rm -rf "$ALLUSERSPROFILE"
. ./env.sh
./start-service.sh
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
set +e
xvfb=(); [ -n "$DISPLAY" ] || xvfb=(xvfb-run -a -s "-screen 0 1280x1024x24 -ac")
timeout 900 "${xvfb[@]}" mono "$runner" tests/bin/Debug/net48/VallaVo.Tests.dll -noshadow -xml /tmp/vallavo-tests.xml
code=$?
set -e
python3 - <<'PY'
import xml.etree.ElementTree as ET
a = ET.parse("/tmp/vallavo-tests.xml").getroot().find("assembly")
print("%s passed, %s failed" % (a.get("passed"), int(a.get("failed")) + int(a.get("errors", "0"))))
PY
exit $code
