#!/usr/bin/env bash
# Starts the stand-in for the help web server of 004's MainFrm (not in the repo): helpweb.py
# beside this file, on 127.0.0.1.
#   stubs/helpweb/start.sh [port]      port 8083 by default; pid in /tmp/mzt-helpweb-<port>.pid
# A run points http_proxy at it: http_proxy=http://127.0.0.1:<port> (Mono still calls 127.0.0.1
# directly). The tests read HELP_PORT, with 8083 as default.
set -e
PORT=${1:-8083}
/usr/bin/python3 "$(dirname "$0")/helpweb.py" "$PORT" > /tmp/mzt-helpweb-$PORT.log 2>&1 &
echo $! > /tmp/mzt-helpweb-$PORT.pid
for i in $(seq 50); do
    (exec 3<>/dev/tcp/127.0.0.1/$PORT) 2>/dev/null && exit 0
    sleep 0.1
done
echo "Help web stand-in did not start on port $PORT (see /tmp/mzt-helpweb-$PORT.log)" >&2
exit 1
