/// <summary>
/// Base of the sequences that SmartBrain runs, highest m_influence first.
/// </summary>
public abstract class SequenceBase {
	public string m_name;
	public int m_step;
	public int m_influence;

	public abstract int Action();
}
