#!/bin/bash
# Starts the web site: bash scripts/site.sh [start|stop]   (PORT=8080 by default, on 127.0.0.1)
# The private MariaDB, the Detect Service stand-in (when built), fastcgi-mono-server4 serving web/ and nginx.
ROOT=$(cd "$(dirname "$0")/.." && pwd)
PORT=${PORT:-8080}
FCGI=$((PORT + 1000))
RUN=$ROOT/.site/$PORT
stop() {
  for f in "$RUN"/*.pid; do
    [ -f "$f" ] || continue
    p=$(cat "$f"); kill "$p" 2>/dev/null; rm -f "$f"
    for i in $(seq 50); do kill -0 "$p" 2>/dev/null || break; sleep 0.2; done
  done
}
[ "$1" = stop ] && { stop; exit 0; }
stop
mkdir -p "$RUN"
[ -f "$ROOT/web/bin/LanbeDexWeb.dll" ] || dotnet build "$ROOT/LanbeDex.sln" -nologo -v q || exit 1
bash "$ROOT/scripts/db.sh" start || exit 1
export MONO_IOMAP=all
# where the pages read the stream server's settings (%ProgramFiles%\lanbedex\log\temp.dat)
export ProgramFiles=${ProgramFiles:-$ROOT/conf/ProgramFiles}
# getUserInfo.aspx reads FastMovie\key.xml beside the site folder: the client writes it in its own folder
ln -sfn build/FastMovieItem "$ROOT/FastMovie"
DETECT=$ROOT/build/DetectService/DetectService.exe
if [ -f "$DETECT" ] && ! (exec 3<>/dev/tcp/127.0.0.1/12321) 2>/dev/null; then
  (cd "$ROOT/build/DetectService" && exec mono DetectService.exe >"$RUN/detect.log" 2>&1) & echo $! >"$RUN/detect.pid"
fi
(cd "$ROOT/web" && exec fastcgi-mono-server4 --applications=/:"$ROOT/web" --socket=tcp:127.0.0.1:$FCGI \
  --logfile="$RUN/fastcgi.log" --loglevels=Standard >"$RUN/fastcgi.out" 2>&1) & echo $! >"$RUN/fastcgi.pid"
sed -e "s#@ROOT@#$ROOT#g" -e "s#@RUN@#$RUN#g" -e "s#@PORT@#$PORT#g" -e "s#@FCGI@#$FCGI#g" "$ROOT/conf/nginx.conf" >"$RUN/nginx.conf"
nginx -c "$RUN/nginx.conf" -g "daemon off;" >"$RUN/nginx.out" 2>&1 & echo $! >"$RUN/nginx.pid"
for i in $(seq 60); do
  case $(curl -s -o /dev/null -w '%{http_code}' "http://127.0.0.1:$PORT/ping.aspx") in
    000|502) ;;
    *) echo "site: http://127.0.0.1:$PORT/"; exit 0 ;;
  esac
  sleep 1
done
echo "site did not answer; see $RUN"; exit 1
