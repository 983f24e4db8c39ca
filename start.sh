#!/usr/bin/env bash
# Builds the service and the branch server stand-in, makes src/App_Data/ZenbeRia.db from its schema
# when it is missing, then serves on 127.0.0.1 until Ctrl-C:
# nginx (PORT, 8080) -> fastcgi-mono-server4 (FCGI_PORT, 9000); stubs/BranchServer on BRANCH_PORT (5101).
set -euo pipefail
root=$(cd "$(dirname "$0")" && pwd)
PORT=${PORT:-8080} FCGI_PORT=${FCGI_PORT:-9000} BRANCH_PORT=${BRANCH_PORT:-5101}
run="$root/.run/$PORT"
mkdir -p "$run"

dotnet build "$root/src/ZenbeRia.csproj" -nologo -v q
dotnet build "$root/stubs/BranchServer/BranchServer.csproj" -nologo -v q
[ -f "$root/src/App_Data/ZenbeRia.db" ] || sqlite3 "$root/src/App_Data/ZenbeRia.db" < "$root/src/App_Data/schema.sql"

cat > "$run/nginx.conf" <<CONF
daemon off; master_process off; worker_processes 1;
pid nginx.pid; error_log error.log;
events {}
http {
  access_log access.log;
  client_body_temp_path tmp; proxy_temp_path tmp; fastcgi_temp_path tmp; uwsgi_temp_path tmp; scgi_temp_path tmp;
  server {
    listen 127.0.0.1:$PORT;
    root $root/src;
    location / {
      fastcgi_pass 127.0.0.1:$FCGI_PORT;
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
    }
  }
}
CONF

pids=()
trap 'kill "${pids[@]}" 2>/dev/null; wait' EXIT
trap 'exit 0' INT TERM
dotnet "$root/stubs/BranchServer/bin/Debug/net10.0/BranchServer.dll" --urls "http://127.0.0.1:$BRANCH_PORT" > "$run/branch.log" 2>&1 &
pids+=($!)
cd "$root/src"
fastcgi-mono-server4 /applications=/:. /socket=tcp:127.0.0.1:$FCGI_PORT > "$run/fastcgi.log" 2>&1 &
pids+=($!)
nginx -p "$run" -c nginx.conf &
pids+=($!)

for _ in $(seq 120); do
  if curl -sf -o /dev/null "http://127.0.0.1:$PORT/api/MemberInfo"; then
    echo "Ready: http://127.0.0.1:$PORT/ (branch server stand-in on 127.0.0.1:$BRANCH_PORT)"
    wait
  fi
  sleep 1
done
echo "The service did not answer within 120 s; see $run/fastcgi.log" >&2
exit 1
