/*
 * Coroutine fetch contract: GetData passes a typed result, GetBytes raw bytes, to the callback.
 */
using System;
using System.Collections;

public interface IFetchData<T>
{
    IEnumerator GetData(Action<T> Callback);
    IEnumerator GetBytes(Action<byte[]> Callback);
}
