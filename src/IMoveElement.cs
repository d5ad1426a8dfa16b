public interface IMoveElement
{
}
