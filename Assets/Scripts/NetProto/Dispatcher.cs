/*
 * Holds the delegate type that turns a raw packet body into an object.
 */
namespace NetProto {
    public class Dispatcher {
        // 收到的包体交给处理者解包，返回的协议对象再交给注册的Action
        public delegate object MsgHandler(byte[] data);
    }
}
