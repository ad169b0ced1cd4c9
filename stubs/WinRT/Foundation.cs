// Stand-in for the parts of the WinRT API (Windows.Foundation, Windows.Storage.Streams) and of its .NET bridge
// (System.WindowsRuntimeSystemExtensions.GetAwaiter, System.Runtime.InteropServices.WindowsRuntime AsBuffer)
// that clsBLE.cs uses; the real ones exist only on Windows 10+. Written from clsBLE's calls.
// Every asynchronous operation here is already complete when it is returned, so `await` goes on at once.
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Windows.Foundation
{
    public delegate void TypedEventHandler<TSender, TResult>(TSender sender, TResult args);

    /// <summary>Awaited by clsBLE only; see System.WindowsRuntimeSystemExtensions.GetAwaiter.</summary>
    public interface IAsyncOperation<TResult>
    {
    }

    // 結果の出ている操作
    internal sealed class DoneOperation<TResult> : IAsyncOperation<TResult>
    {
        internal readonly Task<TResult> Task;

        internal DoneOperation(TResult result)
        {
            Task = System.Threading.Tasks.Task.FromResult(result);
        }
    }
}

namespace System
{
    public static class WindowsRuntimeSystemExtensions
    {
        public static TaskAwaiter<TResult> GetAwaiter<TResult>(this global::Windows.Foundation.IAsyncOperation<TResult> source)
        {
            return ((global::Windows.Foundation.DoneOperation<TResult>)source).Task.GetAwaiter();
        }
    }
}

namespace Windows.Storage.Streams
{
    public interface IBuffer
    {
        uint Length { get; }
    }

    // バイト配列をそのまま包むバッファ
    internal sealed class ByteBuffer : IBuffer
    {
        internal readonly byte[] Data;

        internal ByteBuffer(byte[] data)
        {
            Data = data;
        }

        public uint Length
        {
            get { return (uint)Data.Length; }
        }
    }

    public sealed class DataReader
    {
        private readonly byte[] data;
        private int pos;

        private DataReader(byte[] data)
        {
            this.data = data;
        }

        public static DataReader FromBuffer(IBuffer buffer)
        {
            return new DataReader(((ByteBuffer)buffer).Data);
        }

        public void ReadBytes(byte[] value)
        {
            if (data.Length - pos < value.Length)
            {
                throw new InvalidOperationException("not enough data in the buffer");
            }
            Array.Copy(data, pos, value, 0, value.Length);
            pos += value.Length;
        }
    }
}

namespace System.Runtime.InteropServices.WindowsRuntime
{
    public static class WindowsRuntimeBufferExtensions
    {
        public static global::Windows.Storage.Streams.IBuffer AsBuffer(this byte[] source)
        {
            return new global::Windows.Storage.Streams.ByteBuffer(source);
        }
    }
}
