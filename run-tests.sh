#!/usr/bin/env bash
# Builds both programs, the stand-ins and the tests, then runs all tests under Xvfb.
# The last line is "N passed, N failed".
set -u
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build tests/Designer.Tests/Designer.Tests.csproj -v q -nologo || exit 1
dotnet build tests/Client.Tests/Client.Tests.csproj -v q -nologo || exit 1
runner=$(ls -d ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48)/xunit.console.exe
passed=0; failed=0; status=0
for t in Designer Client; do
  dir=tests/$t.Tests/bin/Debug/net48
  out=$(mktemp)
  COREDLL_REGISTRY="$PWD/$dir/registry.txt" xvfb-run -a -s "-screen 0 240x320x24" mono "$runner" "$dir/$t.Tests.dll" -noshadow -parallel none 2>&1 | tee "$out"
  [ "${PIPESTATUS[0]}" -eq 0 ] || status=1
  line=$(grep -E '^=== TEST EXECUTION SUMMARY ===' -A3 "$out" | grep -oE 'Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+' | tail -1)
  total=$(echo "$line" | sed -E 's/Total: ([0-9]+).*/\1/'); errors=$(echo "$line" | sed -E 's/.*Errors: ([0-9]+).*/\1/'); fails=$(echo "$line" | sed -E 's/.*Failed: ([0-9]+)/\1/')
  [ -n "$line" ] || { total=0; errors=1; fails=0; status=1; }
  passed=$((passed + total - fails)); failed=$((failed + fails + errors))
  rm -f "$out"
done
echo "$passed passed, $failed failed"
exit $status
