using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json;

namespace Keysight.N8844A.Internal
{
    /// <summary>
    /// This is used to construct a multipart dataset upload request.
    /// </summary>
    public class DatasetUploadMultipartRequestFactory
    {
        /// <summary>
        /// Boundary written between parts. Each factory gets a new value, so one factory makes one
        /// request body.
        /// </summary>
        public string Boundary { get; private set; }
        /// <summary>
        /// Two GUIDs in "N" form give 64 hex characters, which stays within the 70-character
        /// boundary limit of multipart MIME.
        /// </summary>
        public DatasetUploadMultipartRequestFactory()
        {
            //Must not contain '=', restricted ASCII character set
            Boundary = Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// Since a single stream cannot be used to provide multiple attachments, we provide a supplier of streams so that we don't read the whole file into memory
        /// </summary>
        public Stream CreateContent(DatasetUploadRequest request)
        {
            // Suppliers are opened lazily in this order, so an attachment file is read only when
            // the body reaches it.
            var streamSuppliers = new List<Func<Stream>>();

            // The JSON part must come first, because the attachment parts follow it and reference
            // it.
            streamSuppliers.Add(CreateMeasurementSectionHeader());
            streamSuppliers.Add(CreateMeasurementSection(request));
            // Throws if Attachments is null; an empty list gives a body with only the JSON part.
            foreach (var attachment in request.Attachments)
            {
                streamSuppliers.Add(CreateAttachmentHeader(attachment));
                streamSuppliers.Add(attachment.StreamSupplier);
            }
            // The closing delimiter ends in "--" and marks the end of the body.
            streamSuppliers.Add(CreateFooter());
            return new MultiStream(streamSuppliers);
        }

        private Func<Stream> CreateFooter()
        {
            // The leading CRLF ends the last part's data before the delimiter.
            return CreateMemoryStreamSupplier("\r\n--" + Boundary + "--");
        }

        private Func<Stream> CreateMeasurementSection(DatasetUploadRequest request)
        {
            // The whole request is serialized here, including any attachment metadata it exposes.
            string content = JsonConvert.SerializeObject(request);
            return CreateMemoryStreamSupplier(content);
        }

        private Func<Stream> CreateAttachmentHeader(Attachment attachment)
        {
            //Header includes final CLRF to let them know there is no more headers
            string header = "\r\n--" + Boundary + "\r\nContent-Disposition: form-data; name="
                + attachment.ReferenceId + "; filename=\"" + attachment.Filename
                + "\"\r\nContent-Type: application/octet-stream\r\n\r\n";
            // ReferenceId goes into the name parameter without quotes, so it must not contain
            // spaces or ';'. A '"' in Filename would break the header.
            return CreateMemoryStreamSupplier(header);
        }

        private Func<Stream> CreateMeasurementSectionHeader()
        {
            //Header includes final CLRF to let them know there is no more headers
            string header = "--" + Boundary + "\r\nContent-Disposition: inline\r\nContent-Type: application/json\r\n\r\n";
            return CreateMemoryStreamSupplier(header);
        }

        /// <summary>
        /// Each supplier returns the same stream instance, so the body can be read only once.
        /// </summary>
        private Func<Stream> CreateMemoryStreamSupplier(string content)
        {
            byte[] contentBytes = Encoding.UTF8.GetBytes(content);
            MemoryStream stream = new MemoryStream(contentBytes);
            return () => stream;
        }
    }
}
