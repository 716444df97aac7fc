/*
 * Converts primitive values, strings and Unity value types to and from byte arrays with a fixed
 * little-endian layout, so bytes written on a host of either byte order read back the same on the
 * other. Each GetBytes overload has a matching To method for the same type. Types made of several
 * floats are laid out as consecutive four-byte floats in field order. The two text methods share
 * one UTF-8 encoder that is created lazily, and every To method reads from index zero of the array
 * it is given.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace cyveTra
{
	public class plyConversionUtil {
		/// <summary>
		/// Created on first use by either GetBytes(string) or ToString(byte[]) and then reused by
		/// both.
		/// </summary>
		private static System.Text.UTF8Encoding textEncoder;
		
		/// <summary>
		/// only convert the value to byte array
		/// </summary>
		/// <param name="v"> value to be converted</param>
		/// <returns></returns>
		public static byte[] GetBytes(bool v) {
			// BitConverter follows host byte order, so on a big-endian host the bytes are reversed
			// to keep the stored layout little-endian; a bool gives a one-byte array, so both
			// branches give the same bytes.
			if (BitConverter.IsLittleEndian) {
				return BitConverter.GetBytes(v);
			} else {
				byte[] ret = BitConverter.GetBytes(v);
				Array.Reverse(ret);
				return ret;
			}
		}
		
		/// <summary>
		/// A char becomes its two-byte UTF-16 code unit, low byte first, so 'A' is written as 41
		/// 00.
		/// </summary>
		public static byte[] GetBytes(char v) {
			if (BitConverter.IsLittleEndian) {
				return BitConverter.GetBytes(v);
			} else {
				byte[] ret = BitConverter.GetBytes(v);
				Array.Reverse(ret);
				return ret;
			}
		}
		
		public static byte[] GetBytes(byte v) {
			// Written as two bytes, low byte first on every host; ToByte reads only the first byte.
			return new byte[] { v, 0 };
		}
		
		/// <summary>
		/// An int becomes four bytes, low byte first, so 1 is written as 01 00 00 00.
		/// </summary>
		public static byte[] GetBytes(int v) {
			if (BitConverter.IsLittleEndian) {
				return BitConverter.GetBytes(v);
			} else {
				byte[] ret = BitConverter.GetBytes(v);
				Array.Reverse(ret);
				return ret;
			}
		}
		
		/// <summary>
		/// A float becomes its four IEEE 754 bytes, low byte first, so 1.0f is written as 00 00 80
		/// 3F.
		/// </summary>
		public static byte[] GetBytes(float v) {
			if (BitConverter.IsLittleEndian) {
				return BitConverter.GetBytes(v);
			} else {
				byte[] ret = BitConverter.GetBytes(v);
				Array.Reverse(ret);
				return ret;
			}
		}
		
		public static byte[] GetBytes(string v) {
			if (textEncoder==null)
				textEncoder = new System.Text.UTF8Encoding();
			// A null string is written as zero bytes, the same as an empty string, and ToString
			// turns a zero-length array back into "".
			if (v==null) v="";
			return textEncoder.GetBytes(v);
		}
		
		/// <summary>
		/// Gives 8 bytes, x then y.
		/// </summary>
		public static byte[] GetBytes(Vector2 v) {
			byte[] ret0 = BitConverter.GetBytes(v.x);
			byte[] ret1 = BitConverter.GetBytes(v.y);
			// Each float is flipped on its own before the parts are joined, because reversing the
			// joined array would also swap the order of the components.
			if (!BitConverter.IsLittleEndian) {
				Array.Reverse(ret0);
				Array.Reverse(ret1);
			}
			List<byte> ret = new List<byte>();
			ret.AddRange(ret0);ret.AddRange(ret1);
			return ret.ToArray();
		}
		
		/// <summary>
		/// Gives 12 bytes: x, y, then z.
		/// </summary>
		public static byte[] GetBytes(Vector3 v) {
			byte[] ret0 = BitConverter.GetBytes(v.x);
			byte[] ret1 = BitConverter.GetBytes(v.y);
			byte[] ret2 = BitConverter.GetBytes(v.z);
			if (!BitConverter.IsLittleEndian) {
				Array.Reverse(ret0);
				Array.Reverse(ret1);
				Array.Reverse(ret2);
			}
			List<byte> ret = new List<byte>();
			ret.AddRange(ret0);ret.AddRange(ret1);ret.AddRange(ret2);
			return ret.ToArray();
		}
		
		public static byte[] GetBytes(Vector4 v) {
			byte[] ret0 = BitConverter.GetBytes(v.x);
			byte[] ret1 = BitConverter.GetBytes(v.y);
			byte[] ret2 = BitConverter.GetBytes(v.z);
			byte[] ret3 = BitConverter.GetBytes(v.w);
			if (!BitConverter.IsLittleEndian) {
				Array.Reverse(ret0);
				Array.Reverse(ret1);
				Array.Reverse(ret2);
				Array.Reverse(ret3);
			}
			List<byte> ret = new List<byte>();
			ret.AddRange(ret0);ret.AddRange(ret1);ret.AddRange(ret2);ret.AddRange(ret3);
			return ret.ToArray();
		}
		
		/// <summary>
		/// Each channel is stored as a full four-byte float rather than as a 0 to 255 byte, so a
		/// Color takes 16 bytes in r, g, b, a order.
		/// </summary>
		public static byte[] GetBytes(Color v) {
			byte[] ret0 = BitConverter.GetBytes(v.r);
			byte[] ret1 = BitConverter.GetBytes(v.g);
			byte[] ret2 = BitConverter.GetBytes(v.b);
			byte[] ret3 = BitConverter.GetBytes(v.a);
			if (!BitConverter.IsLittleEndian) {
				Array.Reverse(ret0);
				Array.Reverse(ret1);
				Array.Reverse(ret2);
				Array.Reverse(ret3);
			}
			List<byte> ret = new List<byte>();
			ret.AddRange(ret0);ret.AddRange(ret1);ret.AddRange(ret2);ret.AddRange(ret3);
			return ret.ToArray();
		}
		
		/// <summary>
		/// Stores position and size as x, y, width, height, 16 bytes in all.
		/// </summary>
		public static byte[] GetBytes(Rect v) {
			byte[] ret0 = BitConverter.GetBytes(v.x);
			byte[] ret1 = BitConverter.GetBytes(v.y);
			byte[] ret2 = BitConverter.GetBytes(v.width);
			byte[] ret3 = BitConverter.GetBytes(v.height);
			if (!BitConverter.IsLittleEndian) {
				Array.Reverse(ret0);
				Array.Reverse(ret1);
				Array.Reverse(ret2);
				Array.Reverse(ret3);
			}
			List<byte> ret = new List<byte>();
			ret.AddRange(ret0);ret.AddRange(ret1);ret.AddRange(ret2);ret.AddRange(ret3);
			return ret.ToArray();
		}

		public static bool ToBool(byte[] value) {
			if (BitConverter.IsLittleEndian) {
				return BitConverter.ToBoolean(value, 0);
			} else {
				// On a big-endian host the caller's array is reversed in place, so it holds
				// different bytes after the call; the whole-array reversal here undoes the one in
				// GetBytes(bool).
				Array.Reverse(value);
				return BitConverter.ToBoolean(value, 0);
			}
		}
		
		public static char ToChar(byte[] value) {
			if (BitConverter.IsLittleEndian) {
				return BitConverter.ToChar(value, 0);
			} else {
				Array.Reverse(value);
				return BitConverter.ToChar(value, 0);
			}
		}
		
		/// <summary>
		/// Reads only the first byte, which pairs with the two-byte layout GetBytes(byte) writes.
		/// </summary>
		public static byte ToByte(byte[] value) {
			return value[0];
		}
		public static int ToInt(byte[] value) {
			if (BitConverter.IsLittleEndian) {
				return BitConverter.ToInt32(value, 0);
			} else {
				// As in ToBool, a big-endian host reverses the caller's array in place before
				// reading four bytes from index 0.
				Array.Reverse(value);
				return BitConverter.ToInt32(value, 0);
			}
		}
		
		public static float ToFloat(byte[] value) {
			if (BitConverter.IsLittleEndian) {
				return BitConverter.ToSingle(value, 0);
			} else {
				Array.Reverse(value);
				return BitConverter.ToSingle(value, 0);
			}
		}
		
		public static String ToString(byte[] value) {
			// A zero-length array returns here before the encoder is created.
			if (value.Length==0) return "";
			if (textEncoder==null)
				textEncoder = new System.Text.UTF8Encoding();
			return textEncoder.GetString(value, 0, value.Length);
		}
		
		public static Rect ToRect(byte[] value) {
			if (!BitConverter.IsLittleEndian) {
				// Each four-byte float is reversed in place inside the caller's array, which
				// undoes the per-component flip in GetBytes(Rect); the array needs at least 16
				// bytes or BitConverter throws.
				Array.Reverse(value,  0, 4);
				Array.Reverse(value,  4, 4);
				Array.Reverse(value,  8, 4);
				Array.Reverse(value, 12, 4);
			}
			float ret0 = BitConverter.ToSingle(value,  0);
			float ret1 = BitConverter.ToSingle(value,  4);
			float ret2 = BitConverter.ToSingle(value,  8);
			float ret3 = BitConverter.ToSingle(value, 12);
			return new Rect(ret0, ret1, ret2, ret3);
		}
		
		public static Vector2 ToVector2(byte[] value) {
			if (!BitConverter.IsLittleEndian) {
				Array.Reverse(value,  0, 4);
				Array.Reverse(value,  4, 4);
			}
			// Only the first 8 bytes are read, and any bytes after them are ignored.
			float ret0 = BitConverter.ToSingle(value,  0);
			float ret1 = BitConverter.ToSingle(value,  4);
			return new Vector2(ret0, ret1);
		}
		
		public static Vector3 ToVector3(byte[] value) {
			if (!BitConverter.IsLittleEndian) {
				Array.Reverse(value,  0, 4);
				Array.Reverse(value,  4, 4);
				Array.Reverse(value,  8, 4);
			}
			float ret0 = BitConverter.ToSingle(value,  0);
			float ret1 = BitConverter.ToSingle(value,  4);
			float ret2 = BitConverter.ToSingle(value,  8);
			return new Vector3(ret0, ret1, ret2);
		}
		
		public static Vector4 ToVector4(byte[] value) {
			if (!BitConverter.IsLittleEndian) {
				Array.Reverse(value,  0, 4);
				Array.Reverse(value,  4, 4);
				Array.Reverse(value,  8, 4);
				Array.Reverse(value, 12, 4);
			}
			float ret0 = BitConverter.ToSingle(value,  0);
			float ret1 = BitConverter.ToSingle(value,  4);
			float ret2 = BitConverter.ToSingle(value,  8);
			float ret3 = BitConverter.ToSingle(value, 12);
			return new Vector4(ret0, ret1, ret2, ret3);
		}
		
		/// <summary>
		/// The four floats are passed straight to the Color constructor in r, g, b, a order, with
		/// no scaling from a 0 to 255 range.
		/// </summary>
		public static Color ToColor(byte[] value) {
			if (!BitConverter.IsLittleEndian) {
				Array.Reverse(value,  0, 4);
				Array.Reverse(value,  4, 4);
				Array.Reverse(value,  8, 4);
				Array.Reverse(value, 12, 4);
			}
			float ret0 = BitConverter.ToSingle(value,  0);
			float ret1 = BitConverter.ToSingle(value,  4);
			float ret2 = BitConverter.ToSingle(value,  8);
			float ret3 = BitConverter.ToSingle(value, 12);
			return new Color(ret0, ret1, ret2, ret3);
		}
	}
}
