/*
 * Declares an internal AssetManager class that has only an empty constructor.
 */
namespace TestFilerecursion
{
    internal class AssetManager
    {

        public AssetManager()
        {
        }

    }
}
