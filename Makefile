# Builds the library, the stand-in COM server (stubs/), the example and the tests.
export LD_LIBRARY_PATH := $(CURDIR)/stubs:$(LD_LIBRARY_PATH)

build: stubs/libole32.so
	dotnet build --nologo -v q example

stubs/libole32.so: stubs/ole32.c
	cc -shared -fPIC -o $@ $<

test: build
	dotnet test tests

example: build
	mono example/bin/Debug/net48/Example.exe $(ARGS)

.PHONY: build test example
