/*
 * Defines a WCF service contract for session handling and license queries; Login returns a string,
 * Logout and CheckSession take a token, and several operations pass extra text back through an out
 * parameter.
 */
using System;
using System.ServiceModel;
using System.Data;

namespace HOAutoUpdate2_PG
{
    [ServiceContract]
    public interface ILService
    {
        /// <summary>
        /// Each operation is exposed to remote clients, and its out parameters travel back in the
        /// reply.
        /// </summary>
        [OperationContract]
        string Login(int loginId, string userName, string userType, string machineName, string IP,
        DateTime logintime, string platform, out string outString);

        [OperationContract]
        void Logout(int loginId, string token, out string outString);


        [OperationContract]
        string CheckSession(string token, out string outString);


        [OperationContract]
        DataSet GetConnectedUsers(out string outString);

        [OperationContract]
        string GetFeatures();

        [OperationContract]
        string GetLicenseExpiry(string featureCode);

        /// <summary>
        /// Takes a feature code like GetLicenseExpiry but answers with a bool, adding text in
        /// outString.
        /// </summary>
        [OperationContract]
        bool IsFeatureExpired(string featureCode,out string outString);
    }
}
