/* Stand-in for KDAcl.dll, Kingdee's native ACL helper: Everyone's right to COM+ lasts as long as the process. */
static int everyone_has_right = 0;

int EveryoneHasRight(int *bRight)
{
    *bRight = everyone_has_right;
    return 0;
}

unsigned int AddEveryoneRight(void)
{
    everyone_has_right = 1;
    return 0;
}
