using System;
using System.IO;
using System.Web;


namespace Cyravio.Common
{
    /// <summary>
    /// 公共方法
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// 取得物理路径（Web请求中用Server.MapPath，否则相对程序目录）
        /// </summary>
        /// <param name="strPath">虚拟或相对路径</param>
        public static string GetMapPath(string strPath)
        {
            if (HttpContext.Current != null) { return HttpContext.Current.Server.MapPath(strPath); }
            // Path.Combine leaves a rooted path as it is.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, strPath);
        }

        /// <summary>
        /// 文件是否存在
        /// </summary>
        public static bool FileExists(string filename)
        {
            return File.Exists(filename);
        }

        /// <summary>
        /// 创建目录（含所有上级目录），返回目录是否存在
        /// </summary>
        public static bool CreateDir(string name)
        {
            Directory.CreateDirectory(name);
            return Directory.Exists(name);
        }

        /// <summary>
        /// 按分隔字符串拆分字符串
        /// </summary>
        /// <param name="strContent">字符串</param>
        /// <param name="strSplit">分隔字符串</param>
        public static string[] SplitString(string strContent, string strSplit)
        {
            return strContent.Split(new string[] { strSplit }, StringSplitOptions.None);
        }
    }
}
