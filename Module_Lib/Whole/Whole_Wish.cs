namespace Module_Lib.Whole {
    // The tokens one wish spends. The item id is an int, as the bag is searched by int ids.
    public static class Whole_Wish {
        public class Consume {
            public int key;
            public int value;
        }

        public static Consume OrdinaryConsumeItem => new Consume { key = 1201, value = 1 };

        public static Consume SeniorConsumeItem => new Consume { key = 1202, value = 1 };
    }
}
