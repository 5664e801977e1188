#!/bin/bash
# The watchdog service and the update programs, run in the client's folder build/FastMovieItem/:
#   bash scripts/service.sh start|stop          FastMovieItemServers under mono-service
#   bash scripts/service.sh DetectUpdateD       the update detector
#   bash scripts/service.sh UpdateSD <part>     the updater (part: FastMovieItem, FastMovieWebSite...)
# They run under the Chinese culture, as the client does (scripts/client.sh).
# UPDATE_SERVER=http://host:port sets the update server (DownloadThings.serverURL) of DetectUpdateD and UpdateSD.
ROOT=$(cd "$(dirname "$0")/.." && pwd)
DIR=$ROOT/build/FastMovieItem
export MONO_IOMAP=all
mkdir -p "$DIR"
# Mono lists another process under the file name of the runtime binary that runs it, and a program
# started from another runs under its starter's binary: a hard link of the runtime named after each
# program gives the names the programs look for.
MONO=$(readlink -f "$(command -v mono)")
for n in FastMovieItemServers FastMovieItem DetectUpdateD UpdateSD; do ln -f "$MONO" "$DIR/$n"; done
# HKLM\SOFTWARE\lanbedex\path "path" is the install root; the client's folder is its FastMovie\.
ln -sfn FastMovieItem "$ROOT/build/FastMovie"
REG=${MONO_REGISTRY_PATH:-/etc/mono/registry}/LocalMachine/software/lanbedex/path
mkdir -p "$REG" && printf '<values>\n<value name="path"\ntype="string">%s</value>\n</values>\n' "$ROOT/build" >"$REG/values.xml"
if [ -n "$UPDATE_SERVER" ]; then
  for n in DetectUpdateD UpdateSD; do
    printf '<configuration><appSettings><add key="serverURL" value="%s"/></appSettings></configuration>\n' "$UPDATE_SERVER" >"$DIR/$n.exe.config"
  done
fi
cd "$DIR"
case "${1:-start}" in
start)
  # A copy of mono-service.exe in this folder makes it the service's Application.StartupPath; the service reads its
  # settings from Application.ExecutablePath + ".config".
  ln -f /usr/lib/mono/4.5/mono-service.exe mono-service.exe
  cp -f FastMovieItemServers.exe.config mono-service.exe.config
  (LC_ALL=zh_CN.UTF-8 ./FastMovieItemServers mono-service.exe -l:"$DIR/FastMovieItemServers.lock" FastMovieItemServers.exe </dev/null >/dev/null 2>&1 &) ;;
stop)
  [ -f FastMovieItemServers.lock ] && kill "$(cat FastMovieItemServers.lock)" ;;
*)
  exec env LC_ALL=zh_CN.UTF-8 "./$1" "$1.exe" "${@:2}" ;;
esac
