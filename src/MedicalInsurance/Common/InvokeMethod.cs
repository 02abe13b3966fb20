/*
 * Posts JSON bodies to HTTP endpoints. Post logs the URL and body, sends the UTF-8 payload and
 * returns the response text. Download reads a file name from the request JSON and rejects names
 * that resolve outside the current directory. It then posts the same JSON, streams the reply into
 * that file and reports success as a boolean.
 */
using System;
using System.Text;
using System.Net;
using System.IO;

namespace MedicalInsurance.Common
{
    class InvokeMethod
    {
        public string Post(string Url, string jsonParas)
        {
            GlobalVariables.writeLog("URL:" + Url);
            GlobalVariables.writeLog("jsonParas:" + jsonParas);
            //创建一个HTTP请求  
            HttpWebRequest request;
            request = (HttpWebRequest)WebRequest.Create(Url);
            //Post请求方式  
            request.Method = "POST";
            //内容类型
            request.ContentType = "application/json";

            // ContentLength must be the byte count rather than the string length: one Chinese
            // character takes 3 bytes in UTF-8.
            byte[] payload;
            //将Json字符串转化为字节  
            payload = System.Text.Encoding.UTF8.GetBytes(jsonParas);
            //设置请求的ContentLength   
            request.ContentLength = payload.Length;
            //发送请求，获得请求流 
            Stream writer;
            try
            {
                writer = request.GetRequestStream();//获取用于写入请求数据的Stream对象
            }
            catch (Exception)
            {
                writer = null;
                GlobalVariables.writeLog("连接服务器失败!");
                throw;
            }
            //将请求参数写入流
            writer.Write(payload, 0, payload.Length);
            writer.Close();//关闭请求流

            HttpWebResponse resp;
            try
            {
                //请求反馈
                resp = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException e)
            {
                // An error status such as 500 still carries a response, so its body is returned
                // like a success. Only failures with no response at all are rethrown.
                resp = e.Response as HttpWebResponse;
                if (resp == null)
                {
                    throw;
                }
            }

            //获取HTTP响应的Stream对象  
            Stream s = resp.GetResponseStream();
            // StreamReader decodes as UTF-8 by default, and closing it also closes the response
            // stream.
            StreamReader sr = new StreamReader(s);
            string Txt = sr.ReadToEnd();
            sr.Close();
            return Txt;
        }

        /// <summary>
        /// 文件下载
        /// </summary>
        /// <param name="url">请求地址</param>
        /// <param name="strParams">请求参数</param>
        public Boolean Download(string url, string strParams)
        {
            FileStream objFs = null;
            try
            {
                //解析要下载的文件名
                Newtonsoft.Json.Linq.JObject objSon = Newtonsoft.Json.Linq.JObject.Parse(strParams);
                // If the input, fsDownloadIn or filename key is missing, this line throws, and the
                // catch returns false.
                string fileStr = (string)objSon["input"]["fsDownloadIn"]["filename"];

                //文件下载到的路径，即选用存储地址
                string baseDir = Path.GetFullPath(Environment.CurrentDirectory);
                string filePath = Path.GetFullPath(Path.Combine(baseDir, fileStr));
                // The trailing separator stops a sibling folder from passing. With base C:\app,
                // C:\app2\x.txt fails the check, and ..\x.txt is also refused, before any file is
                // opened.
                string basePrefix = baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()) ? baseDir : baseDir + Path.DirectorySeparatorChar;
                if (!filePath.StartsWith(basePrefix, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }

                if (File.Exists(filePath))
                {
                    // Deleting first means the Append mode below starts from an empty file.
                    File.Delete(filePath);
                }

                objFs = new FileStream(filePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                //创建一个HTTP请求  
                HttpWebRequest request;
                // The whole request JSON is sent as the body, not only the file name.
                request = (HttpWebRequest)WebRequest.Create(url);
                //Post请求方式  
                request.Method = "POST";
                //内容类型
                request.ContentType = "application/json";

                byte[] payload;
                //将Json字符串转化为字节  
                payload = System.Text.Encoding.UTF8.GetBytes(strParams);
                request.ContentLength = payload.Length;
                //发送请求，获得请求流 
                Stream writer;
                try
                {
                    writer = request.GetRequestStream();//获取用于写入请求数据的Stream对象
                }
                catch (Exception)
                {
                    writer = null;
                    Console.Write("连接服务器失败!");
                    throw;
                }
                //将请求参数写入流
                writer.Write(payload, 0, payload.Length);
                writer.Close();

                //请求反馈
                HttpWebResponse objRep = request.GetResponse() as HttpWebResponse;
                // Unlike in Post, an error status makes GetResponse above throw, so the catch
                // returns false.
                Stream objStream = objRep.GetResponseStream();


                //把服务器数据写入到文件中
                byte[] bytes = new byte[1024];
                // Copies in 1024-byte blocks until Read returns 0.
                int read = objStream.Read(bytes, 0, bytes.Length);
                while (read > 0)
                {
                    objFs.Write(bytes, 0, read);
                    read = objStream.Read(bytes, 0, bytes.Length);

                }

                //关闭
                objFs.Close();
                objStream.Close();
                return true;
            }
            catch (Exception)
            {
                // Closing releases the file, but anything already written stays on disk.
                if (objFs != null)
                {
                    objFs.Close();
                }
                return false;
            }
        }
    }
}
