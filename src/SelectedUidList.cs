using System.Collections;

namespace EvnoTec.ZaldeLix.Customization {
  public class SelectedUidList : CollectionBase {
    public UidPair this[int index] { get { return (UidPair)base.List[index]; } }
    public void Add(UidPair uidPair) {
      base.List.Add(uidPair);
    }
    override public string ToString() {
      int count = null != this ? Count : 0;
      // For example, two pairs a and b give "[a,b]", and one pair a gives "[a]".
      string str = 0 == count ? "<none>" : $"[{this[0]}";
      if (1 < count)
        for (int i = 1; i < count; ++i)
          str += $",{this[i]}";
      if (0 < count)
        str += "]";
      return str;
    }
  }
}
