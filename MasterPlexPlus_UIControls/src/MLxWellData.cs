/*
 * Pairs any object with an ordered list of typed string values. Positional accessors check the
 * index, and a successful set raises OnValueChanged with the object, the changed entry and its
 * position.
 */
using System;
using System.Collections.Generic;

namespace MasterPlexPlus_UIControls {
 public class MLxWellData {
  private object m_object;
  private List<MLxSimpleData> m_displayed;
  public event ValueChanged OnValueChanged;

  public MLxWellData(object obj, List<MLxSimpleData> sList) {
   m_object = obj;
   // The list is kept by reference, so the caller's later changes to it show here.
   m_displayed = sList;
  }

  public override string ToString() {
   // Shows only the first value, or an empty string when there are none.
   if (m_displayed.Count > 0) { return m_displayed[0].StrValue; }
   return string.Empty;
  }

  public int Count {
   get { return m_displayed.Count; }
  }

  public object Object {
   get { return m_object; }
   set { m_object = value; }
  }

  public List<MLxSimpleData> DisplayedValues {
   get { return m_displayed; }
   set { m_displayed = value; }
  }

  public string GetOrderedValue(int d) {
   if ((d >= 0) && (d < Count)) {
    return m_displayed[d].StrValue;
   }
   return "";
  }

  public void SetOrderedValue(string value, int d) {
   // An out-of-range index changes nothing and raises no event.
   if ((d >= 0) && (d < Count)) {
    m_displayed[d].StrValue = value;
    if (OnValueChanged != null) {
     OnValueChanged(m_object, m_displayed[d], d);
    }
   }
  }

  public WellEditType GetOrderedType(int d) {
   if ((d >= 0) && (d < Count)) {
    return m_displayed[d].Type;
   }
   // Out-of-range positions read as None, as GetOrderedValue reads them as "".
   return WellEditType.None;
  }
 }

 public class MLxSimpleData {
  private WellEditType type;
  private string strValue;
  public MLxSimpleData(WellEditType t, string v) {
   type = t;
   strValue = v;
  }

  public WellEditType Type {
   get { return type; }
   set { type = value; }
  }

  public string StrValue {
   get { return strValue; }
   set { strValue = value; }
  }
 }
}
