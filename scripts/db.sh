#!/bin/bash
# The private MariaDB on 127.0.0.1:3308: "bash scripts/db.sh start" starts it (datadir .db/, git-ignored),
# waits for it and creates each database of db/*.sql that is missing; "bash scripts/db.sh stop" stops it.
ROOT=$(cd "$(dirname "$0")/.." && pwd)
DATA=$ROOT/.db
PW=your_password
export LC_ALL=C
SQL="mariadb -h127.0.0.1 -P3308 -uroot -p$PW --default-character-set=utf8mb4"
case "${1:-start}" in
stop)
  [ -f "$DATA/mariadb.pid" ] && kill "$(cat "$DATA/mariadb.pid")" 2>/dev/null
  exit 0 ;;
start)
  if ! $SQL -e "select 1" >/dev/null 2>&1; then
    if [ ! -d "$DATA/mysql" ]; then
      mkdir -p "$DATA"
      mariadb-install-db --defaults-file="$ROOT/db/my.cnf" --user=root --datadir="$DATA" --auth-root-authentication-method=normal >"$DATA/install.log" 2>&1 || { cat "$DATA/install.log"; exit 1; }
      FRESH=1
    fi
    (mariadbd --defaults-file="$ROOT/db/my.cnf" --user=root --datadir="$DATA" --socket="$DATA/mysqld.sock" \
      --pid-file="$DATA/mariadb.pid" --log-error="$DATA/error.log" >/dev/null 2>&1 &)
    for i in $(seq 60); do
      [ -n "$FRESH" ] && mariadb -uroot --socket="$DATA/mysqld.sock" -e "ALTER USER root@localhost IDENTIFIED BY '$PW'; CREATE USER IF NOT EXISTS root@'127.0.0.1' IDENTIFIED BY '$PW'; GRANT ALL ON *.* TO root@'127.0.0.1' WITH GRANT OPTION;" 2>/dev/null && FRESH=
      $SQL -e "select 1" >/dev/null 2>&1 && break
      sleep 1
    done
    $SQL -e "select 1" >/dev/null || { tail -20 "$DATA/error.log"; exit 1; }
  fi
  for f in "$ROOT"/db/*.sql; do
    name=$(basename "$f" .sql)
    if [ -z "$($SQL -N -e "show databases like '$name'")" ]; then
      $SQL -e "CREATE DATABASE \`$name\`" && $SQL "$name" < "$f" || { $SQL -e "DROP DATABASE \`$name\`"; exit 1; }
    fi
  done ;;
esac
