using CvEntitiesMsg;

namespace GALLANIX.WebServer.Utils;

// Marks a parameter as the id of an entity of the given type.
public class CVEntityAttribute : Attribute
{
    public CVEntityAttribute(EntityType entityType)
    {
    }
}
