/*
 * Declares the callback signature for handlers that receive one CEvent argument.
 */
namespace UnionAssets.FLE
{
	public delegate void DataEventHandlerFunction(CEvent e);
}
