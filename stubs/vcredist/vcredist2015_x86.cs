// Stand-in for Microsoft's Visual C++ 2015 x86 runtime installer: there is no runtime to install
// here, so it exits at once with success.
static class Vcredist
{
    static int Main()
    {
        return 0;
    }
}
