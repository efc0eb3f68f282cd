public class User
{
    public User(Storage storage)
    {
    }
}
