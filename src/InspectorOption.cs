/// <summary>
/// Options an InspectorAttribute can carry. NotNull marks a reference that must be assigned in the
/// inspector.
/// </summary>
public enum InspectorOption
{
	NotNull
}
