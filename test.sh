#!/usr/bin/env bash
# Builds every project of the solution and runs the tests under Mono inside Xvfb.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Solution.sln -c Release -nologo -v q
runner="$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net452/xunit.console.exe"
# Mono activates COM classes through ole32's CoCreateInstance, called from mscorlib, so the audio
# device stand-in in libwin32stub.so is mapped by a copy of the global Mono config.
export MONO_CONFIG="$(mktemp --suffix=.config)"
sed "s|</configuration>|<dllmap dll=\"ole32.dll\" target=\"$PWD/stubs/win32/libwin32stub.so\"/>\n&|" /etc/mono/config > "$MONO_CONFIG"
rm -f tests/results.xml
status=0
XDG_DATA_HOME="$(mktemp -d)" MONO_IOMAP=all xvfb-run -a mono "$runner" tests/bin/Release/net48/Tests.dll -xml tests/results.xml -noshadow || status=$?
python3 - <<'PY'
import xml.etree.ElementTree as ET
a = ET.parse("tests/results.xml").getroot().find("assembly")
total, failed = int(a.get("total")), int(a.get("failed")) + int(a.get("errors", "0"))
print(f"{total - failed - int(a.get('skipped'))} passed, {failed} failed")
PY
exit $status
