#!/bin/bash
# Builds every project of ObriRio.sln and runs the xunit tests under Mono.
# The last line printed is "N passed, N failed"; the exit code is non-zero when a test fails.
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
dotnet build ObriRio.sln -nologo -v q -clp:ErrorsOnly || { echo "0 passed, 1 failed"; exit 1; }
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
mkdir -p tests/results
xvfb-run -a mono "$runner" tests/bin/Debug/ObriRio.Tests.dll -noshadow -parallel none -xml tests/results/results.xml
rc=$?
python3 - <<'PY'
import xml.etree.ElementTree as ET
try:
    r = ET.parse('tests/results/results.xml').getroot()
    total = sum(int(a.get('total', 0)) for a in r.iter('assembly'))
    failed = sum(int(a.get('failed', 0)) + int(a.get('errors', 0) or 0) for a in r.iter('assembly'))
    skipped = sum(int(a.get('skipped', 0)) for a in r.iter('assembly'))
    print('%d passed, %d failed' % (total - failed - skipped, failed))
except Exception:
    print('0 passed, 1 failed')
PY
exit $rc
