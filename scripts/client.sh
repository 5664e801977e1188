#!/bin/bash
# The download client: "bash scripts/client.sh [start|stop]" starts the databases and the Hello server host
# (scripts/hello.sh, unless tcp://localhost:8086 already answers), Xvfb when no DISPLAY is set, then
# FastMovieItem.exe under Mono through a hard link of the mono binary named FastMovieItem, the process name
# the client, the service and the updater look it up by, under the Chinese culture (its dates go into SQL as text).
# It stops at the login window.
ROOT=$(cd "$(dirname "$0")/.." && pwd)
cd "$ROOT"
[ -f build/FastMovieItem/FastMovieItem.exe ] && [ -f build/HelloHost/HelloHost.exe ] || dotnet build LanbeDex.sln -nologo -v q || exit 1
bash scripts/db.sh start || exit 1
up() { (exec 3<>/dev/tcp/127.0.0.1/8086) 2>/dev/null; }
if ! up; then
  bash scripts/hello.sh >build/hello.log 2>&1 & HELLO=$!
  for i in $(seq 30); do up && break; sleep 1; done
fi
if [ -z "$DISPLAY" ]; then
  Xvfb :${XVFB_DISPLAY:-98} -screen 0 1280x1024x24 >/dev/null 2>&1 & XVFB=$!
  export DISPLAY=:${XVFB_DISPLAY:-98}
fi
trap '[ -n "$HELLO" ] && kill $HELLO; [ -n "$XVFB" ] && kill $XVFB' EXIT
cd build/FastMovieItem
MONO=$(readlink -f "$(command -v mono)")
ln -f "$MONO" FastMovieItem 2>/dev/null || cp -f "$MONO" FastMovieItem
MONO_IOMAP=all LC_ALL=zh_CN.UTF-8 ./FastMovieItem FastMovieItem.exe "$@"
