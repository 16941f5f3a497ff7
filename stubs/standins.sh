# Stand-ins for what Windows and the network give PHConnectionTest, for running and testing it
# here; not part of the product. Sourced from the checkout's top by run-tests.sh and start.sh.

STANDIN_PID=""

# Builds libwininet.so and libuser32.so into each folder given, beside the assemblies.
build_native_standins() {
    for dir in "$@"; do
        gcc -shared -fPIC -o "$dir/libwininet.so" stubs/wininet.c
        gcc -shared -fPIC -o "$dir/libuser32.so" stubs/user32.c
    done
}

# Maps the service's and the time page's names to this machine when the line is missing (root),
# and the IPv6 loopback's name that a host name test resolves.
map_standin_hosts() {
    for name in services.phonehome.example tycho.usno.navy.mil; do
        grep -qxF "127.0.0.1 $name" /etc/hosts || echo "127.0.0.1 $name" >> /etc/hosts
    done
    grep -qw ip6-localhost /etc/hosts || echo "::1 ip6-localhost" >> /etc/hosts
}

# Builds and starts the PhoneHome service, navy time and daytime stand-in; waits for port 80.
start_standins() {
    dotnet build stubs/PhoneHomeStandIn/PhoneHomeStandIn.csproj -c Release -nologo -v q
    mono stubs/PhoneHomeStandIn/bin/Release/net48/PhoneHomeStandIn.exe &
    STANDIN_PID=$!
    for _ in $(seq 50); do
        (exec 3<>/dev/tcp/127.0.0.1/80) 2>/dev/null && return 0
        sleep 0.2
    done
    echo "the stand-in did not start" >&2
    return 1
}

stop_standins() {
    if [ -n "$STANDIN_PID" ]; then
        kill "$STANDIN_PID" 2>/dev/null || true
    fi
}
