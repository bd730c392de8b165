using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace HandyModule
{
    /// <summary>
    /// Ping 결과(Min, Max, Average)를 표출용
    /// </summary>
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
    public class PingResult
    {
        /// <summary>
        /// Null until set; every getter below treats null as having no replies.
        /// </summary>
        private List<PingReply> pingReplyList;
        /// <summary>
        /// 핑 리스트
        /// </summary>
        public List<PingReply> PingReplyList
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.pingReplyList;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set
            {
                // ToList stores a new list, so later changes to the caller's list do not reach
                // this result.
                pingReplyList = value?.ToList();
            }
        }

        /// <summary>
        /// 핑 최소 값
        /// </summary>
        public int Min
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Only successful replies count. With none, or with no list, the value is 0;
                // replies of 10 ms, 20 ms and one failure give 10.
                return (this.PingReplyList?.Where(x => x.Status == IPStatus.Success)?.Select(x => x.RoundtripTime) ?? new long[] { 0 }).DefaultIfEmpty(0).Min().CastTo<int>(0);
            }
        }

        /// <summary>
        /// 핑 최대 값
        /// </summary>
        public int Max
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (this.PingReplyList?.Where(x => x.Status == IPStatus.Success)?.Select(x => x.RoundtripTime) ?? new long[] { 0 }).DefaultIfEmpty(0).Max().CastTo<int>(0);
            }
        }

        /// <summary>
        /// 핑 평균 값
        /// </summary>
        public int Average
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Averages successful replies only, so 10 ms and 20 ms give 15.
                return (this.PingReplyList?.Where(x => x.Status == IPStatus.Success)?.Select(x => x.RoundtripTime) ?? new long[] { 0 }).DefaultIfEmpty(0).Average().CastTo<int>(0);
            }
        }

        /// <summary>
        /// 통신 에러 여부에 대한 유무
        /// </summary>
        public bool Status
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // True only when there are replies and every one succeeded. An empty or a null
                // list gives false.
                return this.PingReplyList?.Count > 0 && this.PingReplyList.All(x => x.Status == IPStatus.Success);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // The count includes failed replies.
            return $"{(this.Status ? "Success" : "Error" )} : Min = {this.Min}, Max = {this.Max}, Avg = {this.Average}, 갯수{this.PingReplyList?.Count ?? 0}";
        }
    }
}
