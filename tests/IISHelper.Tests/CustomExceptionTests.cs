/*
 * Checks that each CustomExceptionType gives one fixed message and that the second constructor
 * argument leaves that message unchanged.
 */
using IISOperate;
using Xunit;

namespace IISHelper.Tests
{
	public class CustomExceptionTests
	{
		/// <summary>
		/// There is one row per type, and the expected text must match exactly, punctuation
		/// included.
		/// </summary>
		[Theory]
		[InlineData(CustomExceptionType.VirtualDirExists, "该虚拟目录已经存在!")]
		[InlineData(CustomExceptionType.VirtualDirNotExists, "该虚拟目录不存在!")]
		[InlineData(CustomExceptionType.DirectoryExists, "该文件夹已经存在!")]
		[InlineData(CustomExceptionType.DirectoryNotExists, "该文件夹不存在!")]
		[InlineData(CustomExceptionType.AppPoolExists, "该应用程序池已经存在!")]
		[InlineData(CustomExceptionType.AppPoolNotExists, "该应用程序池不存在!")]
		[InlineData(CustomExceptionType.ServerBindingExists, "具有相同IP:端口:主机头的站点已经存在")]
		[InlineData(CustomExceptionType.WebSiteNotExists, "该Web站点不存在!")]
		public void Message_NamesTheFaultOfEachType(CustomExceptionType type, string message)
		{
			Assert.Equal(message, new CustomException(type).Message);
			Assert.Equal(message, new CustomException(type, "ignored").Message);
		}
	}
}
