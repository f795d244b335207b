/*
 * Delegate type for handlers that take a single CEvent and return void.
 */
namespace UnionAssets.FLE {
  public delegate void DataEventHandlerFunction( CEvent e);
}
