namespace XNALibraryExample
{
    /// <summary>
    /// Starts the example
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The main entry point for the example
        /// </summary>
        public static void Main(string[] args)
        {
            using (ExampleGame game = new ExampleGame())
                game.Run();
        }
    }
}
