/*
 * Routes interface calls by name. GetInterface always answers with a "not found" failure, and
 * PostInterface sends "wmsfee_1" to HSZQY.StockFee along with the caller's number list and JSON.
 * Every other name gets the same "not found" failure.
 */
using CalbeRo.Common.DB;
using CalbeRo.Common.Helper;
using HcUtility.Comm;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Data.Entity.Validation;
using System.IO;
using System.Web;

namespace CalbeRo.Interface
{
    /// <summary>
    /// 提供接口处理服务
    /// </summary>
    public static class HeadClass
    {
        /// <summary>
        /// 获取操作类型。根据接口名称生成返回结果
        /// </summary>
        /// <param name="InterfaceName">接口名称</param>
        /// <returns></returns>
        public static DBResult GetInterface(string InterfaceName, StreamReader sr)
        {
            DBResult dr = new DBResult(false, "没有找到接口");

            return dr;
        }
        /// <summary>
        /// 获取操作类型。根据接收到的json信息生成返回结果
        /// </summary>
        /// <param name="InterfaceName"></param>
        /// <returns></returns>
        public static DBResult PostInterface(string InterfaceName,List<string> BSNO, string strJson)
        {
            DBResult dr = new DBResult(false, "没有找到接口");
            // The name must match exactly, since the comparison is case-sensitive.
            if (InterfaceName == "wmsfee_1")
            {
                return HSZQY.StockFee(BSNO, strJson);
            }
            else
                return dr;
        }

    }
}
