/*
 * Three login states stored as a short, numbered 0 to 2.
 */
namespace Rain
{
    public enum LoginStatus : short
    {
        WaitLogin = 0,
        Login = 1,
        LoginSuccess = 2
    }
}
