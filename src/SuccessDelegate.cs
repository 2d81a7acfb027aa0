/// <summary>
/// Callback signature that takes a single bool named success and returns nothing.
/// </summary>
public delegate void SuccessDelegate(bool success);
