#!/bin/sh
# Stand-in: builds (when needed) and starts the SOAP stand-ins on 127.0.0.1:
#   EMMainCtrlSvr   http://127.0.0.1:${1:-$SOAP_PORT|8081}/Service.asmx
#   WX_WebServiceHX http://127.0.0.1:${2:-$WX_PORT|8082}/Service.asmx
# State from earlier calls (tokens, hours, bookings, commits, ...) starts empty in stubs/soap/state.
set -e
cd "$(dirname "$0")"
EM=${1:-${SOAP_PORT:-8081}}
WX=${2:-${WX_PORT:-8082}}
sh ./stop.sh
if [ ! -f bin/SoapHost.exe ] || [ SoapHost.cs -nt bin/SoapHost.exe ]; then
    mkdir -p bin
    mcs -nologo -out:bin/SoapHost.exe -r:System.Web.dll SoapHost.cs
fi
rm -rf state
mkdir -p state
for s in EMMainCtrlSvr:$EM WX_WebServiceHX:$WX; do
    site=${s%:*}
    mkdir -p $site/bin
    cp bin/SoapHost.exe $site/bin/
    nohup mono bin/SoapHost.exe $site http://127.0.0.1:${s#*:}/ > state/$site.log 2>&1 &
    echo $! >> soap.pid
done
# The first ?WSDL compiles each Service.asmx; wait until both answer.
for port in $EM $WX; do
    python3 -c "
import sys, time, urllib.request
for i in range(120):
    try:
        urllib.request.urlopen('http://127.0.0.1:$port/Service.asmx?WSDL', timeout=30); sys.exit(0)
    except Exception: time.sleep(1)
sys.exit('SOAP stand-in on port $port does not answer, see stubs/soap/state/*.log')"
done
echo "SOAP stand-ins: http://127.0.0.1:$EM/Service.asmx http://127.0.0.1:$WX/Service.asmx"
