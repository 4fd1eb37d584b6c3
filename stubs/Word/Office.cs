// Stands in for Microsoft Office core interop (Word is a host program that can't be had here): the shared tri-state values.
namespace Microsoft.Office.Core;

public enum MsoTriState
{
    msoTrue = -1,
    msoFalse = 0
}
