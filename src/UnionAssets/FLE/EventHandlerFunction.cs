/*
 * Declares the callback signature for handlers taking no arguments and returning nothing.
 */
namespace UnionAssets.FLE
{
	public delegate void EventHandlerFunction();
}
