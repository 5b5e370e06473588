#!/bin/sh
# Stand-in for the .NET Framework's registry record: Mono is the framework here, so this records
# HKLM\SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full, Release = 528040 (4.8) in Mono's
# registry (/etc/mono/registry, or the folder MONO_REGISTRY_PATH names), where CheckFramework
# looks for it.
exec csharp -e 'Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full", "Release", 528040);'
