public class Storage
{
}
