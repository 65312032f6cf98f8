/*
 * Passes SimRadio values through unchanged: make_value returns its argument and unmake_value does
 * nothing.
 */
namespace cliext {
    internal class RadioValueMarshal {
        public static SimRadio make_value(ref SimRadio _Val) {
            return _Val;
        }

        public static void unmake_value(ref SimRadio value) {
        }

        public RadioValueMarshal() {
        }
    }
}
