// Stands in for the C++ runtime that the original program linked: operator new and delete, and the
// members of std::basic_string<char> that std.SmallBuffer and std.ArrayBuffer call.
using System;
using System.Runtime.InteropServices;

internal static unsafe partial class NativeMethods
{
	internal static void* @new(uint size)
	{
		return (void*)Marshal.AllocHGlobal((IntPtr)size);
	}

	internal static void delete(void* block)
	{
		Marshal.FreeHGlobal((IntPtr)block);
	}

	// A buffer holds its characters inline in its first 16 bytes, or, when its capacity is 16 or
	// more, a pointer there to a block from @new; its length is at +16 and its capacity at +20.
	internal static void Tidy(void* target, bool built, uint newSize)
	{
		byte* buffer = (byte*)target;
		if (built && *(uint*)(buffer + 20) >= 16u)
		{
			NativeMethods.delete(*(void**)buffer);
		}
		*(uint*)(buffer + 20) = 15u;
		*(uint*)(buffer + 16) = newSize;
		buffer[newSize] = 0;
	}

	internal static void Assign(void* target, void* source, uint pos, uint count)
	{
		byte* buffer = (byte*)target;
		uint length = Math.Min(count, *(uint*)((byte*)source + 16) - pos);
		if (length > *(uint*)(buffer + 20))
		{
			NativeMethods.Tidy(target, true, 0u);
			*(void**)buffer = NativeMethods.@new(length + 1u);
			*(uint*)(buffer + 20) = length;
		}
		byte* chars = NativeMethods.Chars(buffer);
		Buffer.MemoryCopy(NativeMethods.Chars((byte*)source) + pos, chars, length, length);
		*(uint*)(buffer + 16) = length;
		chars[length] = 0;
	}

	private static byte* Chars(byte* buffer)
	{
		return *(uint*)(buffer + 20) >= 16u ? *(byte**)buffer : buffer;
	}
}
