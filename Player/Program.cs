// The start: Unity's player part (loads the first scene, runs frames, takes typed input).
class Program
{
    static void Main(string[] args) { }
}
