#!/bin/bash
# Builds everything and runs the tests: bash scripts/test.sh
set -e
ROOT=$(cd "$(dirname "$0")/.." && pwd)
cd "$ROOT"
export MONO_IOMAP=all
dotnet build LanbeDex.sln -nologo -v q
bash scripts/db.sh start
export PORT=${PORT:-8080} SITE_URL=http://127.0.0.1:${PORT:-8080}/
if [ -f web/bin/LanbeDexWeb.dll ]; then
  bash scripts/site.sh || exit 1
  trap 'bash scripts/site.sh stop' EXIT
fi
if [ -z "$DISPLAY" ]; then
  D=$((PORT % 100 + 100))
  Xvfb :$D -screen 0 1280x1024x24 >/dev/null 2>&1 & XVFB=$!
  export DISPLAY=:$D
  trap 'kill $XVFB 2>/dev/null; bash scripts/site.sh stop' EXIT
fi
set +e
# under the Chinese culture, as the scripts run the programs whose code the tests run
LC_ALL=zh_CN.UTF-8 mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe build/Tests/Tests.dll -noshadow -parallel none "$@" | tee build/test.log
rc=${PIPESTATUS[0]}
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' build/test.log | tail -1 |
  { read t e f s && echo "$((t-f-s)) passed, $((f+e)) failed, $s skipped"; }
exit $rc
