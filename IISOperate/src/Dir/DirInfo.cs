namespace IISOperate.Dir
{
	/// <summary>
	/// 文件夹信息类
	/// </summary>
	public class DirInfo
	{
		/// <summary>
		/// This class holds no members, and its constructor does nothing.
		/// </summary>
		public DirInfo()
		{
		}
	}
}
