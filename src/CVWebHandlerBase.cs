/*
 * Round-trips a message through XML: the request is serialized as requestType, the text goes with
 * user and locale to ManagementServer.Process, and the reply is deserialized as responseType.
 */
using System.Xml.Serialization;
using CvMsgCore;

namespace GALLANIX.WebServer.Handlers;

public class CVWebHandlerBase
{
    public static object ProcessMessage(object request, Type requestType, Type responseType, int userId, int localeId)
    {
        StringWriter writer = new StringWriter();
        new XmlSerializer(requestType).Serialize(writer, request);
        string reply = ManagementServer.Process(writer.ToString(), userId, localeId);
        return new XmlSerializer(responseType).Deserialize(new StringReader(reply));
    }
}
