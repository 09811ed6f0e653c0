@echo off
rem Stand-in for AdbHelp's server (AdbHelp itself, the host program, is not available here).
echo AdbHelp server started
