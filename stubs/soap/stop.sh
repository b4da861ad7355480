#!/bin/sh
# Stand-in: stops the SOAP stand-ins that start.sh started (pids in stubs/soap/soap.pid).
cd "$(dirname "$0")"
if [ -f soap.pid ]; then
    kill $(cat soap.pid) 2>/dev/null || true
    rm -f soap.pid
fi
