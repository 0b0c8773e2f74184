/// <summary>
/// Other constants (Datas/otherdata); none are read, so it is empty.
/// </summary>
[System.Serializable]
public class ConstantValue
{
}
