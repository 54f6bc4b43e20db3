# Builds the Windows host's stand-ins in stubs/ and runs the tests or the example against them.
export LD_LIBRARY_PATH := $(CURDIR)/stubs/bin$(if $(LD_LIBRARY_PATH),:$(LD_LIBRARY_PATH))

test: stubs
	dotnet build example
	dotnet test tests

example: stubs
	dotnet run --project example -- $(ARGS)

stubs:
	mkdir -p stubs/bin
	gcc -shared -fPIC -O2 -o stubs/bin/libKernel32.so stubs/Kernel32.c
	gcc -shared -fPIC -O2 -o stubs/bin/libUser32.so stubs/User32.c

.PHONY: test example stubs
