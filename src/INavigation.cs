public interface INavigation
{
}
