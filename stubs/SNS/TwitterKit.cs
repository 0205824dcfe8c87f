// Stand-in for Twitter Kit (TwitterKit, TwitterKit.Unity): the session and error types the scripts' callbacks take.
namespace TwitterKit
{
    public class ApiError
    {
        public int code;
        public string message;
    }
}

namespace TwitterKit.Unity
{
    public class TwitterSession
    {
        public long id;
    }
}
