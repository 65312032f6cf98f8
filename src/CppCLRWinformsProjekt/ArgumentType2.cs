/*
 * Bundles a pointer, index and size for the background workers that fire SimRecSet or SimEvents
 * entries.
 */
namespace CppCLRWinformsProjekt
{
    public class ArgumentType2
    {
        /// <summary>
        /// When null, the SimEvents worker fires 0f instead.
        /// </summary>
        public unsafe void* handle { get; set; }
        public int id { get; set; }
        public int size { get; set; }

        public ArgumentType2()
        {
        }

        public unsafe ArgumentType2(void* handle, int id, int size)
        {
            this.handle = handle;
            this.id = id;
            this.size = size;
        }
    }
}
