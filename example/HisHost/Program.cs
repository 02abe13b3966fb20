// 示例：代替HIS加载医保壳，标准输入每行 "方法名 入参"，输出该方法的返回
using System;

namespace HisHost
{
    class Program
    {
        [STAThread]
        static void Main()
        {
            // A single instance serves every line until standard input ends, which is when
            // ReadLine returns null.
            IxlaVik.InsuBusiness insuBusiness = new IxlaVik.InsuBusiness();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "")
                {
                    continue;
                }
                // A count of 2 splits only at the first space, so "AgentFun {"a": 1}" gives
                // "AgentFun" and "{"a": 1}".
                string[] parts = line.Trim().Split(new[] { ' ' }, 2);
                // A line holding only a method name passes an empty string as the argument.
                object answer = typeof(IxlaVik.InsuBusiness).GetMethod(parts[0]).Invoke(insuBusiness, new object[] { parts.Length > 1 ? parts[1] : "" });
                Console.WriteLine(answer);
            }
        }
    }
}
