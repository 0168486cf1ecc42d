/*
 * A Page base class that keeps view state gzip-compressed in its own field. Save serializes the
 * state with LosFormatter, gzips the UTF-8 text and writes it base64-encoded to the hidden field
 * __VSTATE. Load undoes each step in reverse order, so the two methods must change together.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Web.UI;

namespace EvreTix.Components
{
    /// <summary>
    /// 页面基类：视图状态压缩后保存在页面的隐藏域 __VSTATE 中
    /// </summary>
    public class CompressViewState : Page
    {
        protected override void SavePageStateToPersistenceMedium(object state)
        {
            StringWriter writer = new StringWriter();
            new LosFormatter().Serialize(writer, state);
            MemoryStream output = new MemoryStream();
            // output is read only after the using block, so disposal flushes the last compressed
            // block; ToArray still works on the closed stream.
            using (GZipStream gzip = new GZipStream(output, CompressionMode.Compress))
            {
                byte[] bytes = Encoding.UTF8.GetBytes(writer.ToString());
                gzip.Write(bytes, 0, bytes.Length);
            }
            ClientScript.RegisterHiddenField("__VSTATE", Convert.ToBase64String(output.ToArray()));
        }

        protected override object LoadPageStateFromPersistenceMedium()
        {
            MemoryStream output = new MemoryStream();
            // Every postback must carry the __VSTATE field from Save; without it FromBase64String
            // receives null and throws.
            using (GZipStream gzip = new GZipStream(new MemoryStream(Convert.FromBase64String(Request.Form["__VSTATE"])), CompressionMode.Decompress))
            {
                gzip.CopyTo(output);
            }
            return new LosFormatter().Deserialize(Encoding.UTF8.GetString(output.ToArray()));
        }
    }
}
