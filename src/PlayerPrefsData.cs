/*
 * Appends, reads and deletes plain text files under Application.persistentDataPath, each named by
 * the caller. Every method builds its path the same way, so a name written by CreatFile can be
 * read back by LoadFile or LoadFiletick and removed by DeleFile.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;

public class PlayerPrefsData :UISingleton<PlayerPrefsData>
{	
		private ArrayList m_aArray;
		/// <summary>
		/// Base directory for every path below; file names are joined to it with "//".
		/// </summary>
		private string m_path = Application.persistentDataPath;

		/// <summary>
		/// 创建文件
		/// </summary>
		public void CreatFile (string flieName, string nData)
		{
				StreamWriter sw;
				FileInfo t = new FileInfo (m_path + "//" + flieName);
				// A missing file is created and an existing one is appended to, so repeated calls
				// add lines instead of replacing the content.
				if (!t.Exists) {
						sw = t.CreateText ();
				} else {
						sw = t.AppendText ();
				}
				
				sw.WriteLine (nData);
				sw.Close ();
				sw.Dispose ();	
		}
	
		/// <summary>
		/// 加载文件
		/// </summary>
		public ArrayList LoadFile (string flieName)
		{
				StreamReader sr = null;
				try {
						sr = File.OpenText (m_path + "//" + flieName);
				} catch (Exception) {
						// Any failure to open the file, such as a missing file, returns null
						// instead of an empty list.
						return null;
				}
				string line;
				ArrayList arrlist = new ArrayList ();
				while ((line = sr.ReadLine ()) != null) {
						arrlist.Add (line);
				}
				sr.Close ();
				sr.Dispose ();
				return arrlist;
		}

		/// <summary>
		/// 加载数字
		/// </summary>
		public string LoadFiletick (string flieName)
		{
				StreamReader sr = null;
				try {
						sr = File.OpenText (m_path + "//" + flieName);
				} catch (Exception) {
						return null;
				}
				// Only the first line is read; an empty file gives null, the same as a file that
				// cannot be opened.
				string line = sr.ReadLine ();
				sr.Close ();
				sr.Dispose ();
				return line;
		}

		/// <summary>
		/// 删除文件
		/// </summary>
		public void DeleFile (string flieName)
		{
				File.Delete (m_path + "//" + flieName);	
		}
}
