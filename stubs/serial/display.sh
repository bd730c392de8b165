#!/usr/bin/env bash
# Stand-in for a device on a serial port (a line display, or the device of DeviceClient over
# RS232): makes ./COM<n> in the current folder a pty, which Mono opens as the port "COM<n>", and
# writes every byte that the port sends into <file>. Runs until it is stopped.
# The program that opens the port needs LD_PRELOAD=<path>/libptyioctl.so (see ptyioctl.c).
# Usage: display.sh <n> <file>
exec socat -u pty,raw,echo=0,link="$PWD/COM$1" CREATE:"$2"
