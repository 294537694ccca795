/*
 * Plain message holders: ThreadEvent pairs a key with a parameter list, and NotiData pairs an
 * event name with one parameter.
 */
using System.Collections.Generic;
//事件通知
public class ThreadEvent
{
    public string Key;
    public List<object> evParams = new List<object>();

    public ThreadEvent()
    {

    }
}

//事件通知数据包
public class NotiData
{
    public string evName;
    public object evParam;
    public NotiData(string name, object param)
    {
        evName = name;
        evParam = param;
    }
}
