#!/bin/bash
# The central server: "bash scripts/hello.sh" starts the MariaDB databases, then publishes Obdeza.Remoting.Hello
# at tcp://localhost:8086/Hello (port, object URI and connection strings in build/HelloHost/HelloHost.exe.config),
# with Mono's Windows path mapping and under the Chinese culture, as the other programs run.
ROOT=$(cd "$(dirname "$0")/.." && pwd)
bash "$ROOT/scripts/db.sh" start || exit 1
cd "$ROOT/build/HelloHost" && exec env MONO_IOMAP=all LC_ALL=zh_CN.UTF-8 mono HelloHost.exe
