// Stands in for XNA's Microsoft.Xna.Framework.Graphics namespace (imported, no type used): one placeholder type.
namespace Microsoft.Xna.Framework.Graphics
{
    public class Texture2D
    {
    }
}
