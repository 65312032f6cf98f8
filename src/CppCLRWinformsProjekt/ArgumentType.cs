/*
 * Wraps one index passed to a background worker to pick a voice.
 */
namespace CppCLRWinformsProjekt {
    public class ArgumentType {
        public int id { get; set; }
        public ArgumentType() {
        }
        public ArgumentType(int id) {
            this.id = id;
        }
    }
}
