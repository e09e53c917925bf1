/*
 * Sequential struct whose size is fixed at 56 bytes while declaring one long field.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 56)]
struct DCM_PrimeAttributeValue
{
    long ces;
}
