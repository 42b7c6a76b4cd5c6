public enum Products
{
    Pigs,
    Feed,
    Water
}
