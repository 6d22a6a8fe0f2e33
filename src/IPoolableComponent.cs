/// <summary>
/// Contract with one Recommission method taking no arguments and returning nothing.
/// </summary>
public interface IPoolableComponent {
    public void Recommission();
}
