/*
 * Error numbers that ErrorLogger.ErrorCode turns into tags such as "[E0001 FileNotFound] ".
 */
namespace Gartetix.GartetixX.Log;

public enum ErrorCodes
{
    FileNotFound = 1,
    InvalidDataError = 2,
    NoObjectToBeWorkedWith = 3
}
