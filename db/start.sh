#!/bin/bash
# Installs and starts the InfluxDB 1.x server on 127.0.0.1:8086, then creates database robodata and
# writes a small generated seed into it.
set -e
cd "$(dirname "$0")"
url=http://127.0.0.1:8086

if ! command -v influxd >/dev/null; then
	apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y influxdb
fi

if ! curl -sf $url/ping; then
	mkdir -p data
	INFLUXDB_META_DIR=$PWD/data/meta INFLUXDB_DATA_DIR=$PWD/data/data INFLUXDB_DATA_WAL_DIR=$PWD/data/wal \
	INFLUXDB_HTTP_BIND_ADDRESS=127.0.0.1:8086 INFLUXDB_BIND_ADDRESS=127.0.0.1:8088 INFLUXDB_REPORTING_DISABLED=true \
		setsid influxd >data/influxd.log 2>&1 </dev/null &
	echo $! >data/influxd.pid
	for i in $(seq 100); do curl -sf $url/ping && break; sleep 0.2; done
fi

curl -sf $url/query --data-urlencode "q=CREATE DATABASE robodata" >/dev/null

# 73 steps per cycle, one second apart. A recorded cycle's angles lie step * mean / 250 above the
# standard ones (relative), and its TCP points lie mean millimetres away from the standard ones.
awk 'BEGIN {
	t0 = 1577836800
	for (s = 0; s <= 72; s++) {
		u = s / 72 * 3.14159
		for (k = 1; k <= 6; k++) a[k, s] = 20 * k + 10 * sin(u + k)
		x[s] = 0.5 + 0.2 * cos(u); y[s] = 0.3 * sin(u); z[s] = 0.6 + 0.1 * sin(2 * u)
		printf "stdCycle A1=%.6f,A2=%.6f,A3=%.6f,A4=%.6f,A5=%.6f,A6=%.6f %d\n", a[1, s], a[2, s], a[3, s], a[4, s], a[5, s], a[6, s], t0 + s
		printf "tcp_positions_std X_pos=%.8f,Y_pos=%.8f,Z_pos=%.8f %d\n", x[s], y[s], z[s], t0 + s
	}
	split("mean_0.05 mean_0.0505 mean_0.25503", table, " ")
	split("tcp_positions_0.05 tcp_positions_0.05 tcp_positions_0.25", tcpTable, " ")
	split("0 150 250", cycle, " ")
	split("0.05 0.0505 0.25503", mean, " ")
	for (c = 1; c <= 3; c++) for (s = 0; s <= 72; s++) {
		f = 1 + s * mean[c] / 250
		d = mean[c] / 1000
		printf "%s,cycle=%s A1=%.6f,A2=%.6f,A3=%.6f,A4=%.6f,A5=%.6f,A6=%.6f %d\n", table[c], cycle[c], a[1, s] * f, a[2, s] * f, a[3, s] * f, a[4, s] * f, a[5, s] * f, a[6, s] * f, t0 + s
		printf "%s,cycle=%s X_pos=%.8f,Y_pos=%.8f,Z_pos=%.8f %d\n", tcpTable[c], cycle[c], x[s] + d * cos(s), y[s] + d * sin(s), z[s], t0 + s
	}
}' | curl -sf "$url/write?db=robodata&precision=s" --data-binary @-
