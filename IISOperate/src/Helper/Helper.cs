/*
 * Builds an eight-character random string. For each character, four bytes are read from a
 * cryptographic generator as an unsigned integer and taken modulo the 33-entry character array.
 */
using System;
using System.Security.Cryptography;

namespace IISOperate.Helper
{
	/// <summary>
	/// 生成随机字符串的辅助类。
	/// </summary>
	public class Helper
	{
		public Helper()
		{
		}
		private string[] characterArray = 
			new string[] {"0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "a", "b", "c", "d", "e", "f", "g", "h", "j", "k", "m", "n", "p", "q", "r", "s", "t", "u", "v", "w", "x", "y", "z"};
		public string GetRandomNum()
		{
			string randomNum=string.Empty;
			RandomNumberGenerator randomObj = RandomNumberGenerator.Create();
			byte[] buffer = new byte[4];
			for(int i=0;i<8;i++)
			{
				randomObj.GetBytes(buffer);
				// For example, a value of 100 gives 100 % 33 = 1, which picks "1".
				randomNum+=characterArray[BitConverter.ToUInt32(buffer, 0) % (uint)characterArray.Length];
			}
			randomObj.Dispose();
			return randomNum;
		}
	}
}
