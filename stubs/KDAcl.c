/*
 * Stand-in for KDAcl.dll, Kingdee's native ACL helper: whether Everyone has been given
 * the right to COM+ is kept here for as long as the process runs, in place of Windows'
 * DCOM security. Built by gcc as libKDAcl.so (see Kingdee.DeskTool.Detector.Stubs.csproj).
 */
static int everyone_has_right = 0;

/* Writes whether Everyone has the right to COM+ (a 4-byte BOOL); returns 0. */
int EveryoneHasRight(int *bRight)
{
    *bRight = everyone_has_right;
    return 0;
}

/* Gives Everyone the right to COM+; returns 0. */
unsigned int AddEveryoneRight(void)
{
    everyone_has_right = 1;
    return 0;
}
