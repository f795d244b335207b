/*
 * Parameterless, void-returning handler delegate in the same namespace.
 */
namespace UnionAssets.FLE
{
	public delegate void EventHandlerFunction();
}
