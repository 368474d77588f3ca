/*
 * Lets a deserialized error reply be turned back into an exception, which TransactMessage then
 * throws.
 */
using System;
using System.Xml.Serialization;

namespace BriveTor.LanroNia.VMManagement {
    public interface IRepresentException {
        Exception ToException();
    }
}
