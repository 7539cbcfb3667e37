/*
 * Entry point that creates the game, runs its loop and disposes it.
 */
namespace EXTREME18
{
    static class Program
    {
        static void Main(string[] args)
        {
            using (var game = new Game1())
                game.Run();
        }
    }
}
