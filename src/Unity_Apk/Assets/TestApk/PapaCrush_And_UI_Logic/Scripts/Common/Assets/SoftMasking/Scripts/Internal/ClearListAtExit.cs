/*
 * Disposable struct whose Dispose clears the wrapped list, for use with a using block.
 */
using System.Collections.Generic;

namespace SoftMasking
{
  internal struct ClearListAtExit<T> : System.IDisposable
  {
    List<T> _list;

    public ClearListAtExit(List<T> list)
    {
      _list = list;
    }

    public void Dispose() { _list.Clear(); }
  }
}
