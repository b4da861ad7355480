#!/usr/bin/env bash
# Starts the FTP server that 002's FTP calls and their tests talk to. Not a stand-in: it is
# Debian's python3-pyftpdlib, a real FTP server, on 127.0.0.1.
#   stubs/ftp/start.sh [port]      port 2121 by default; FTP_ROOT sets the folder served
# User ftpuser / ftppass (write access), root /tmp/mzt-ftp, pid in /tmp/mzt-ftp.pid.
# The tests read FTP_HOST / FTP_PORT / FTP_USER / FTP_PASS, with these values as defaults.
set -e
PORT=${1:-2121}
ROOT=${FTP_ROOT:-/tmp/mzt-ftp}
mkdir -p "$ROOT"
/usr/bin/python3 -m pyftpdlib -i 127.0.0.1 -p "$PORT" -w -d "$ROOT" -u ftpuser -P ftppass \
    > /tmp/mzt-ftp.log 2>&1 &
echo $! > /tmp/mzt-ftp.pid
for i in $(seq 50); do
    (exec 3<>/dev/tcp/127.0.0.1/$PORT) 2>/dev/null && exit 0
    sleep 0.1
done
echo "FTP server did not start on port $PORT (see /tmp/mzt-ftp.log)" >&2
exit 1
