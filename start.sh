#!/usr/bin/env bash
# Starts the Cosmos DB stand-in, then the site on http://127.0.0.1:8080 (nginx and fastcgi-mono-server4).
# Ctrl-C or SIGTERM stops all that it started. Build first (see README.md).
cd "$(dirname "$0")"
mkdir -p .run
trap 'kill $pids 2>/dev/null; wait' EXIT
trap exit INT TERM
node stubs/cosmos/server.js & pids=$!
until (echo > /dev/tcp/127.0.0.1/8081) 2>/dev/null; do sleep 0.2; done
(cd src && exec fastcgi-mono-server4 /applications=/:"$PWD" /socket=tcp:127.0.0.1:9000) & pids="$pids $!"
nginx -p "$PWD/" -e stderr -c nginx.conf & pids="$pids $!"
wait
