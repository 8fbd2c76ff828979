/*
 * Uploads a local file to an FTP path with FtpWebRequest.
 */
using SimpleJson;
using UnityEngine;
using System;

using DG.Tweening;
using UnityEngine.UI;

using System.Net;
using System.IO;

public class FtpUpload : MonoBehaviour
{
	private string userId = "<ftp-user>";    //FTP服务的用户名  
	private string pwd = "<ftp-password>";      //FTP用户登录密码  



	public static void Upload(string userId, string pwd,string filename, string ftpPath)
	{
		FileInfo fileInf = new FileInfo(filename);
		// The remote URI is ftpPath followed directly by the file name, so ftpPath should end with
		// a separator.
		string uri = ftpPath + fileInf.Name;
		FtpWebRequest reqFTP;
		reqFTP = (FtpWebRequest)FtpWebRequest.Create(new Uri(uri));

		reqFTP.Credentials = new NetworkCredential(userId, pwd);
		reqFTP.UsePassive = true;
		reqFTP.KeepAlive = true;
		reqFTP.UseBinary = true;

		reqFTP.Method = WebRequestMethods.Ftp.UploadFile;
		reqFTP.ContentLength = fileInf.Length;
		int buffLength = 2048;
		byte[] buff = new byte[buffLength];
		int contentLen;

		FileStream fs = fileInf.OpenRead();
		try
		{
			Stream strm = reqFTP.GetRequestStream();
			// The file is copied in 2048-byte chunks until Read returns 0. Any exception is logged
			// rather than thrown, and "over" is logged either way.
			contentLen = fs.Read(buff, 0, buffLength);
			while (contentLen != 0)
			{
				strm.Write(buff, 0, contentLen);
				contentLen = fs.Read(buff, 0, buffLength);
			}
			strm.Close();
			fs.Close();
		}
		catch (Exception ex)
		{
			Debug.Log(ex.Message);
		}
		Debug.Log("over");
		
	}

}
