/*
 * Stand-in for UnionAssets.FLE.CEvent, the event that DataEventHandlerFunction hands on. No member of it
 * is called.
 */
namespace UnionAssets.FLE
{
    public class CEvent
    {
    }
}
