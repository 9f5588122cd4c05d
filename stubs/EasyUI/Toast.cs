// Stand-in for the EasyUI toast package: the game imports its namespace and calls nothing in it.
namespace EasyUI.Toast
{
    public class Toast
    {
    }
}
