namespace ELROREL.Core.Tool
{
  /// <summary>
  /// Pairs an integer message id with an untyped payload, which receivers must cast from obj.
  /// </summary>
  public class FSMMessage
  {
    /// <summary>
    /// 消息类型
    /// </summary>
    public int id;
    /// <summary>
    /// 消息数据
    /// </summary>
    public object obj;

    public FSMMessage(int id,object obj)
    {
      this.id = id;
      this.obj = obj;
    }
  }
}
