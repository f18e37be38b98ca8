// Stand-in for the game's server: a console program on 127.0.0.1 speaking the game's own protocol.
class Program
{
    static void Main(string[] args) { }
}
